/*
 * Turns a channel's sweep, trace and post-processing settings into the DSP structures used to
 * start and reconfigure sweeps. Setting ActionContext caches the channel's sub-contexts, and
 * UpdateLocalVariables copies the current settings into private properties. The Get...Config and
 * GetTDSetup methods build their results from that copy, so UpdateLocalVariables must run before
 * them to reflect new settings. Frequency lists read back through IHamQuery replace the sweep
 * context's list and the point count. ConfigDataBuffers and UpdatePointsToProcess then resize the
 * application data and every trace to match.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using ZENDARO.Ham.Vna;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.Vna.App.TimeDomains;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Traces;
using ZENDARO.VnaHam.ManagedDspTypes;
using ZENDARO.VnaApp.Responses;
using ZENDARO.Core.Actions;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaApp.Actions
{
    internal class VnaConfigurationRespositry : AbstractConfigurationRepositry, IVnaConfigurationRepositry
    {
        #region Private Fields

        /// <summary>
        /// Cached from ActionContext's setter; every member that reads these sub-contexts needs
        /// ActionContext set first.
        /// </summary>
        private IVnaAppContext _channelContext;
        private IPostProcessingContext _postProcessingContext;
        private ISweepContext _sweepContext;
        private ITraceContextCollection _traceContextColl;
        private IActionContext _actionContext;
        /// <summary>
        /// Filled only by SetIFFrequency, and used as the numerator of SamplesPerPoint in both
        /// sweep configurations.
        /// </summary>
        private double IFFrequency;
        private DspConst.TimeDomainParams _timeDomainParams;
        /// <summary>
        /// Holds the end-of-sweep delegate detached by StopAveragingCount until
        /// ResumeAveragingCount puts it back.
        /// </summary>
        private Action _chEndOfSweepDelegate;
        #endregion

        #region Constructors

        public VnaConfigurationRespositry()
        {
        }
        
        public void SetIFFrequency(IHamQuery hamQuery)
        {
            IFFrequency = hamQuery.GetIFFrequency();
        }
        
        #endregion

        #region Private Properties

        /// <summary>
        /// Comes from the sweep context in UpdateLocalVariables, or from the length of the list
        /// read in HandleUpdateFreqList, whichever ran last.
        /// </summary>
        internal int DataPoints { get; private set; }

        private double StartFreq { get; set; }

        private double StopFreq { get; set; }

        private DspConst.SWEEP_TYPE SweepType { get; set; }

        private bool RFImmunityOn { get; set; }

        private double IFBW { get; set; }

        private bool IsHighResolutionMode { get; set; }

        private bool IsSingleSweep { get; set; }

        private bool IsExternalTrigger { get; set; }

        private bool InHoldState { get; set; }

        /// <summary>
        /// 1 selects factory frequencies, 2 a discrete sweep, 0 a normal sweep, as set in
        /// UpdateLocalVariables.
        /// </summary>
        private int SweepMode { get; set; }

        private bool IsRFOnInHold { get; set; }

        private PowerLevel SourcePower { get; set; }

        private bool IsSweepAveragingOn { get; set;}

        private int AveragingFactor { get; set; }

        /// <summary>
        /// 2 when the displayed traces sweep in both directions, else 1. It is written to
        /// ChSweepCountNeeded each time a sweep configuration is built.
        /// </summary>
        private int ChSweepFactor { get; set; }

        #endregion

        #region IVnaConfigurationRepositry Implementation

        public IActionContext ActionContext
        {
            get { return _actionContext; }
            // Setting the context also caches its channel, post-processing, trace and sweep
            // contexts and the application name, so this must be set before any other member is
            // used.
            set
            {
                _actionContext = value;
                _channelContext = _actionContext.VnaAppContext;
                _postProcessingContext = _channelContext.PostProcessingContext;
                _traceContextColl = _channelContext.TraceContexts;
                _sweepContext = _channelContext.SweepContext;

                AppName = _channelContext.AppName;
            }         
        }
        public  List<IRFCalActionContext> RFCalContext { get; internal set; }
        
        public ITimeDomainSetup TimeDomainSetup { get; internal set; }

        public ILineMediaSetup LineMediaSetup { get; internal set; }

        public SweepDirEnum SweepDir { get; internal set; }

        public bool IncludePMReading { get; internal set; }
        
        public ZENDARO.Core.MTEnum.ApplicationEnum AppName { get; private set; }
        
        public List<double> LastSendFreqList { get; set; }

        
        /// <summary>
        /// Shrinking by 5000 points or more, such as 10001 to 201 (a difference of 9800), forces a
        /// full garbage collection after the buffers are resized. A difference of 4999 does not.
        /// </summary>
        public void ConfigDataBuffers(IVnaHamChannel dspChannel)
        {
            Boolean forceGC = false; 

            long lNumPoints = _postProcessingContext.ApplicationData.NumPoints;
            if (DataPoints < lNumPoints)
            {
                long delNumber = lNumPoints - DataPoints;
                if (delNumber >= 5000L)
                { 
                    forceGC = true;
                }
            }
            
            // The data queue is emptied before the buffers are resized.
            ActionContext.ClearDataQueue();
            //Reconfigure data buffers to accomidate the new setting of Datapoints
            _postProcessingContext.ApplicationData.NumPoints = (UInt32) DataPoints;
            // The S-parameter buffer is resized only for the VnaTR application.
            if (AppName == ZENDARO.Core.MTEnum.ApplicationEnum.VnaTR)
                _postProcessingContext.SparamData.NumPoints = DataPoints;

            foreach (var eachTraceContext in _traceContextColl)
            {
                eachTraceContext.NumPoints = DataPoints; 
            }

            ResetChannelInSyncWithHardware();
            
            // Runs last, after every buffer has been resized and display sync has been reset.
            if (forceGC)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Copies every sweep index except the last one, so 11 stored indexes give a 10-entry array
        /// with DataPoints set to 10. CW mode is cleared.
        /// </summary>
        public DspConst.FREQ_INDEX GetFrequencyIndex()
        {
            DspConst.FREQ_INDEX freqIndex = new DspConst.FREQ_INDEX();
            var numIndexes = _sweepContext.FreqIndexes.Count-1;

            freqIndex.Attr.CwMode = 0;
            freqIndex.Index = new int [numIndexes];
            for (int i = 0; i < numIndexes; i++)
                freqIndex.Index[i] = _sweepContext.FreqIndexes[i];
            freqIndex.Attr.DataPoints = (uint)numIndexes;

            return freqIndex;            
        }

        /// <summary>
        /// The array has as many slots as the sweep list, but only the entries before the last are
        /// copied. The final slot holds -1, so a 5-entry list gives four frequencies followed by
        /// -1.
        /// </summary>
        public DspConst.FREQ_LIST GetFrequencyList()
        {
            DspConst.FREQ_LIST freqList = new DspConst.FREQ_LIST();
            var numPoints = _sweepContext.FreqList.Count-1;
            _sweepContext.FreqList.Count.ToString();
            numPoints.ToString();

            freqList.Freq = new double[numPoints + 1];
            for (int i = 0; i < numPoints; i++)
                freqList.Freq[i] = _sweepContext.FreqList[i];
            freqList.Freq[numPoints] = -1;

            return freqList;        
        }

        public DspConst.MEAS_CONFIG GetMeasConfig()
        {
            var measMode = _channelContext.DisplayedTraceCollection.MeasurementMode;
            // In VVM mode every measurement mode except ADC is sent as TwoRcvrNA.
            if(_channelContext.IsVVMMode == true && measMode != MeasurementMode.ADC)
            {
                measMode = MeasurementMode.TwoRcvrNA;              
            }

            return new DspConst.MEAS_CONFIG
                       {
                           RFInHold = Convert.ToUInt32(IsRFOnInHold),
                           MeasurementMode = (uint) measMode,
                           SourcePower =
                               (uint)
                               (SourcePower == PowerLevel.High
                                    ? DspConst.PowerMode.HIPOWER
                                    : DspConst.PowerMode.LOWPOWER)
                       };
        }

        public DspConst.MEAS_TRANSLATION_TABLE GetMeasTranslationConfig()
        {
            return new DspConst.MEAS_TRANSLATION_TABLE();            
        }
        
        /// <summary>
        /// The end-of-sweep delegate is detached while queued data is dequeued with the current
        /// point count and the post-processing sync object. The sweep counters are then reset and
        /// the delegate is restored.
        /// </summary>
        public void HandleRegeneratePCFromZero()
        {
            StopAveragingCount();
            FireDequeueProcessingEvent(this, new TwoParamEventArgs<int, object>(DataPoints, _postProcessingContext.PostProcessingParam.SyncObject));
            ResetSweepCount();
            ResumeAveragingCount();
        }
        
        public List<double> GetBandswitchFreqList(IHamQuery hamQuery)
        {
            DspConst.BND_SW_FREQ_LIST bndSwFreqList = new DspConst.BND_SW_FREQ_LIST();
            hamQuery.GetBandswitchFrequencyList(ref bndSwFreqList);
            // When the hardware returns no array, the result is an empty list, not null.
            if (bndSwFreqList.Freq != null)
            {
                int numPoints = bndSwFreqList.Freq.Length;
                var freqList = new List<double>(numPoints);
                for (int i = 0; i < numPoints; i++)
                {
                    freqList.Add(bndSwFreqList.Freq[i]);
                }
                return freqList;
            }
            return new List<double>();
        }

        /// <summary>
        /// A new list replaces the sweep list. A restart is signalled only when the count or either
        /// endpoint differs and both lists have a second entry that differs too. Going from 101 to
        /// 201 points over the same span changes the second frequency, so it restarts. When the
        /// query returns no array, DataPoints and the list are kept.
        /// </summary>
        public void HandleUpdateFreqList(IHamQuery hamQuery)
        {
            DspConst.FREQ_LIST freqList = new DspConst.FREQ_LIST();
            Boolean needRestartSweep = false;
            hamQuery.GetFrequencyList(ref freqList);
            if (freqList.Freq != null)
            {
                if ((freqList.Freq.Length != _sweepContext.FreqList.Count) ||
                    !(ZENDARO.Common.Comparison.Comparison.EssentiallyEqual(freqList.Freq[0], _sweepContext.FreqList[0]) &&
                    ZENDARO.Common.Comparison.Comparison.EssentiallyEqual(freqList.Freq[freqList.Freq.Length-1], _sweepContext.FreqList[_sweepContext.FreqList.Count-1])))
                {
                    if(freqList.Freq.Length > 1 &&_sweepContext.FreqList.Count > 1 && !ZENDARO.Common.Comparison.Comparison.EssentiallyEqual(freqList.Freq[1], _sweepContext.FreqList[1]))
                    { 
                        needRestartSweep = true;
                    }
                }

                DataPoints = freqList.Freq.Length;
                _sweepContext.FreqList.Clear();
                _sweepContext.FreqList.Capacity = DataPoints;
            
                for (int i= 0 ;i < DataPoints; i++)
                    _sweepContext.FreqList.Add(freqList.Freq[i]);
            }

            // Written even when the query returned nothing, in which case it repeats the existing
            // point count.
            _postProcessingContext.PostProcessingParam.ApplicationNumPoints = DataPoints;

            if (needRestartSweep)
            {
                // Raised only after the new list and point count are in place.
                _actionContext.VnaAppContext.SweepContext.InformFreqListUpdated();
            }
        }

        public void HandleUpdateFreqIndex()
        {
            _sweepContext.UpdateFreqIndexDelegate();
        }

        public void ResetSweepCount()
        {
             _postProcessingContext.PostProcessingParam.SweepCount = 0;
            _postProcessingContext.PostProcessingParam.FinalDataSweepCount = 0;
        }

        /// <summary>
        /// Calls must pair with ResumeAveragingCount. While the delegate is null, end-of-sweep
        /// averaging callbacks are not made.
        /// </summary>
        public void StopAveragingCount()
        {
            _chEndOfSweepDelegate = _postProcessingContext.PostProcessingParam.ChEndOfSweepDelegate;
            _postProcessingContext.PostProcessingParam.ChEndOfSweepDelegate = null;   
        }

        public void ResumeAveragingCount()
        {
            // A null saved delegate leaves whatever is currently assigned in place.
            if (_chEndOfSweepDelegate != null)
            {
                _postProcessingContext.PostProcessingParam.ChEndOfSweepDelegate = _chEndOfSweepDelegate;
            }   
        }

        public void ResetChannelInSyncWithHardware()
        {
            _postProcessingContext.PostProcessingParam.SynchronizeDisplay = false;
        }

        /// <summary>
        /// Takes a snapshot of the channel and sweep settings that the configuration builders read.
        /// Settings changed after this call are not seen until it runs again.
        /// </summary>
        public override void UpdateLocalVariables()
        {
            SweepType = GetDSPSweepType(_sweepContext.ActiveSweepType);
            StartFreq = _sweepContext.StartFreq;
            StopFreq = _sweepContext.StopFreq;
            IsHighResolutionMode = _sweepContext.IsHighResolutionMode;
            RFImmunityOn = _sweepContext.RFImmunityOn;
            IFBW = _sweepContext.IFBW;
            DataPoints = _sweepContext.NumPoints;
            IsRFOnInHold = _channelContext.IsRFOnInHold;
            IsSingleSweep = _channelContext.IsSingleSweep;
            IsExternalTrigger = _channelContext.IsExternalTrigger;
            InHoldState = _channelContext.InHoldState;
            // Factory frequencies win over the discrete sweep when both are enabled.
            SweepMode = _sweepContext.FactoryFreqSweepEnabled ? 1 : (_sweepContext.DiscreteSweepEnabled ? 2 : 0);
            LineMediaSetup = _channelContext.LineMediaSetup;
            TimeDomainSetup = _channelContext.TimeDomainSetup;
            SourcePower = _sweepContext.SourcePower;
            RFCalContext = _actionContext.RFCalContext;
            // With no averaging object, averaging is off and the factor is 1, so SweepCount in the
            // sweep configuration becomes 1.
            if (_channelContext.Averaging != null)
            {
                IsSweepAveragingOn = _channelContext.Averaging.IsAveragingOn;
                AveragingFactor = _channelContext.Averaging.AveragingFactor;
            }
            else
            {
                IsSweepAveragingOn = false;
                AveragingFactor = 1;
            }
            SweepDir = _channelContext.DisplayedTraceCollection.SweepDir;
            ChSweepFactor = (_channelContext.DisplayedTraceCollection.DisplaySweepDir == SweepDirEnum.Both) ? 2 : 1;
        }

        private bool AnyDisplayTracesInTimeDomain()
        {
            // Checks only the first NumberOfDisplayTrace contexts and stops at the first trace
            // with time domain on.
            for (int i = 0; i < _traceContextColl.NumberOfDisplayTrace; i++)
                if (_channelContext.TraceContexts.GetContext(i).TimeDomainTrace.IsTimeDomainOn)
                    return true;
            return false;
        }
        /// <summary>
        /// Reads the line-media and time-domain setups captured by UpdateLocalVariables and fills
        /// the reused field before returning it.
        /// </summary>
        public DspConst.TimeDomainParams GetTDSetup()
        {
   
            _timeDomainParams.LineMediaType = (uint)LineMediaSetup.LineType;
            _timeDomainParams.CableLoss = LineMediaSetup.LineMedia.LineLoss;
            _timeDomainParams.PropVelOrCutOffFreq = LineMediaSetup.LineMedia.PropVelOrCutOffFreq;
            _timeDomainParams.WindowType = (uint)TimeDomainSetup.Windowing;
            _timeDomainParams.TDReflParamTimePathCalculation = (uint)TimeDomainSetup.TripPath;
            _timeDomainParams.StartDist = TimeDomainSetup.DistStart;
            _timeDomainParams.StopDist = TimeDomainSetup.DistStop;
            _timeDomainParams.StartTime = TimeDomainSetup.TimeStart;
            _timeDomainParams.StopTime = TimeDomainSetup.TimeStop;
            // Frequencies are cast to whole numbers, so any fractional hertz are dropped.
            _timeDomainParams.StartFreq = (UInt64)StartFreq;
            _timeDomainParams.StopFreq = (UInt64)StopFreq;
            // The spacing of an evenly spaced sweep: 1 MHz to 101 MHz over 101 points gives
            // (100e6) / 100 = 1 MHz.
            _timeDomainParams.FreqStep = (StopFreq - StartFreq) / (DataPoints - 1);
            _timeDomainParams.NumPoints = (UInt32)DataPoints;
            return _timeDomainParams;
        }

        public void UpdatePointsToProcess(IVnaHamChannel hamChannel)
        {
            foreach (IITrace trace in _traceContextColl)
            {
                trace.PointsToProcess = hamChannel.NumProcessPoints;
            }
        }

        public DspConst.SWEEP_CONFIG GetSweepConfig()
        {  
            return GetSweepConfig(0);
        }

        public DspConst.SWEEP_CONFIG GetIFCalSweepConfig()
        {
            return GetSweepConfig(1);
        }
        
        /// <summary>
        /// Both public sweep-config calls come through here and differ only in the DoIfCal flag: 0
        /// for a measurement sweep, 1 for an IF calibration sweep.
        /// </summary>
        private DspConst.SWEEP_CONFIG GetSweepConfig(uint doIfCal)
        {
            _postProcessingContext.PostProcessingParam.ChSweepCountNeeded = ChSweepFactor;
            // SamplesPerPoint is the IF frequency divided by the IF bandwidth, truncated. For
            // example, 100000 / 1000 gives 100. This needs SetIFFrequency to have run first.
            return new DspConst.SWEEP_CONFIG
                       {
                           StartFrequency = StartFreq,
                           StopFrequency = StopFreq,
                           NumberOfPoints = (uint)DataPoints,
                           SamplesPerPoint = (uint)(IFFrequency / IFBW),
                           SweepType = GetSweepType(),
                           HiResolutionEnable = Convert.ToUInt16(IsHighResolutionMode),
                           DoIfCal = doIfCal,
                           IncdIFGainOverride = 0,
                           DitherEnable = Convert.ToUInt16(RFImmunityOn),
                           DitherTableSize = 0,
                           SweepFactoryFrequencies = Convert.ToUInt16(SweepMode),
                           SweepDir = (uint)SweepDir,
                           DiscreteFreqList = _sweepContext.DiscreteSweepList,
                           SweepCount = (uint)AveragingFactor
                       };
        }

        /// <summary>
        /// External trigger takes precedence over single sweep. The codes are 2 for external
        /// trigger, 1 for single sweep and 0 for continuous.
        /// </summary>
        private uint GetSweepType()
        {
            if (IsExternalTrigger)
                return 2;
            if (IsSingleSweep)
                return 1;
            return 0;
        }

        /// <summary>
        /// Produces the same fields as GetSweepConfig, with DoIfCal fixed at 0.
        /// </summary>
        public DspConst.SWEEP_CONFIG GetNonFreqSweepConfig()
        {
            _postProcessingContext.PostProcessingParam.ChSweepCountNeeded = ChSweepFactor;

            return new DspConst.SWEEP_CONFIG()
            {
                StartFrequency = StartFreq,
                StopFrequency = StopFreq,
                NumberOfPoints = (uint)DataPoints,
                SamplesPerPoint = (uint)(IFFrequency / IFBW),
                SweepType = GetSweepType(),
                HiResolutionEnable = Convert.ToUInt16(IsHighResolutionMode),
                DoIfCal = 0,
                IncdIFGainOverride = 0,
                DitherEnable = Convert.ToUInt16(RFImmunityOn),
                DitherTableSize = 0,
                SweepFactoryFrequencies = Convert.ToUInt16(SweepMode),
                SweepDir = (uint)SweepDir,
                DiscreteFreqList = _sweepContext.DiscreteSweepList,
                SweepCount = (uint)AveragingFactor
            };
        }

        /// <summary>
        /// Every input maps to LINEAR_FREQ_SWEEP, because the only case matches the starting value.
        /// </summary>
        private DspConst.SWEEP_TYPE GetDSPSweepType(SweepTypeEnum type)
        {
            var dspSweepType = DspConst.SWEEP_TYPE.LINEAR_FREQ_SWEEP;
            switch (type)
            {
                case SweepTypeEnum.LinearFrequencySweep:
                    dspSweepType = DspConst.SWEEP_TYPE.LINEAR_FREQ_SWEEP;
                    break;
            }
            return dspSweepType;
        }

        public void UpdateTimeList()
        {
            _channelContext.TimeDomainSetup.UpdateTimeList(DataPoints);
        }

        public void UpdateSweepAveraging()
        {
            var appResponses = _channelContext.ResponseCollection;
            // Holds the response collection's own lock, so the averaging flag is set on every
            // response without the collection changing part way through.
            lock (appResponses.SyncObject)
            {
                foreach (var respone in appResponses)
                {
                    ((IIResponse)respone).IsAveragingOn = IsSweepAveragingOn;
                }
            }
        }
        
        /// <summary>
        /// SweepDir is refreshed here as well as in UpdateLocalVariables, so it reflects the
        /// displayed traces after their responses are updated.
        /// </summary>
        public void UpdateResponses()
        {
            _traceContextColl.UpdateResponses();
            SweepDir = _channelContext.DisplayedTraceCollection.SweepDir;
        }
        #endregion
    }
}
