/*
 * Holds sweep state by combining the frequency, time and distance point lists with settings that
 * are read from and written to the linear frequency sweep supplied by the controller's creator.
 * Setting frequency indexes, setting the frequency list and updating sweep lists each take their
 * own lock. Assigning a time or distance list fires that list's change event, stores the list in
 * SweepLists keyed by domain, and fires SweepListChangedEvent. Assigning FreqList does none of
 * this. InformFreqListUpdated must be called afterwards to raise FreqListChangedEvent and record
 * the list under the frequency key.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Validations;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Sweeps
{
    internal class SweepContext : ISweepContext
    {
        #region Fields

        /// <summary>
        /// With separate locks, setting FreqIndexes, setting FreqList and updating SweepLists do
        /// not block one another, and the getters read without locking.
        /// </summary>
        private readonly object freqIndexSyncObject = new object();
        private readonly object freqListSyncObject = new object();
        private readonly object sweepListDicSyncObject = new object();
        private List<int> freqIndexes;
        private List<double> freqList;
        private List<double> timeList;
        private List<double> distanceList;
        private ISweepController sweepController;

        #endregion

        #region Ctor

        /// <summary>
        /// The controller's Creator is read on every FreqSweep access, so it must be set before any
        /// sweep-derived property is used.
        /// </summary>
        public SweepContext(ISweepController sweepController)
        {
            this.sweepController = sweepController;
            this.UpdateFreqIndexDelegate = () => this.HandleFreqIndexUpdate();
            // A capacity of 3 covers the three domain keys that UpdateSweepLists writes:
            // frequency, time and distance.
            this.SweepLists = new Dictionary<SweepDomainEnum, List<double>>(3);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Always the linear frequency sweep object, whatever ActiveSweepType reports. Every sweep
        /// setting below delegates to it.
        /// </summary>
        internal IIFrequencySweep FreqSweep
        {
            get
            {
                return
                    (IIFrequencySweep)
                    this.sweepController.Creator.GetObject(SweepTypeEnum.LinearFrequencySweep);
            }
        }

        public SweepTypeEnum ActiveSweepType
        {
            get { return this.sweepController.Creator.CurrentType; }
        }

        public List<int> FreqIndexes
        {
            get { return this.freqIndexes; }
            set
            {
                lock (this.freqIndexSyncObject)
                {
                    this.freqIndexes = value;
                }
            }
        }

        public List<double> FreqList
        {
            get { return this.freqList; }
            // Only the reference swap is locked, and readers get whichever list was last assigned.
            set
            {
                lock (this.freqListSyncObject)
                {
                    this.freqList = value;
                }
            }
        }

        public List<double> TimeList
        {
            get { return this.timeList; }
            set
            {
                // The time-list event fires first, then the shared dictionary is updated and
                // SweepListChangedEvent follows. DistanceList uses the same order.
                this.timeList = value;
                this.TimeListChangedEvent.Fire(this);
                this.UpdateSweepLists(SweepDomainEnum.Time, this.timeList);
            }
        }

        public List<double> DistanceList
        {
            get { return this.distanceList; }
            set
            {
                this.distanceList = value;
                this.DistanceListChangedEvent.Fire(this);
                this.UpdateSweepLists(SweepDomainEnum.Distance, this.distanceList);
            }
        }

        public Dictionary<SweepDomainEnum, List<double>> SweepLists { get; set; }

        public List<double> BandswitchFreqList { get; set; }

        public List<double> FlexCalBandswitchFreqList { get; set; }

        public List<double> FlexCalFreqList { get; set; }

        public Func<List<double>> GetFactoryFreqListDelegate { get; set; }

        public Func<List<int>> GetFwdCoarseAmpDelegate { get; set; }

        public int FactoryNumPoints { get; set; }

        public int FlexCalNumPoints { get; set; }

        public bool IsSingleFrequencySweep => this.FreqSweep.IsSingleFrequencySweep;

        public bool AllowSinglePointSweep => this.FreqSweep.AllowSinglePointSweep;

        public int NumPoints
        {
            get { return this.FreqSweep.NumPoints; }
            set { this.FreqSweep.NumPoints = value; }
        }

        public double StartFreq
        {
            get { return this.FreqSweep.Start; }
            set { this.FreqSweep.Start = value; }
        }

        public double StopFreq
        {
            get { return this.FreqSweep.Stop; }
            set { this.FreqSweep.Stop = value; }
        }

        public double IFBW
        {
            get { return this.FreqSweep.SweepConfig.IFBW; }
            set { this.FreqSweep.SweepConfig.IFBW = value; }
        }

        public bool IsHighResolutionMode => this.FreqSweep.SweepConfig.IsHighResolutionMode;

        public bool RFImmunityOn
        {
            get { return this.FreqSweep.SweepConfig.RFImmunityOn; }
            set { this.FreqSweep.SweepConfig.RFImmunityOn = value; }
        }

        public bool FactoryFreqSweepEnabled
        {
            get { return this.FreqSweep.SweepConfig.FactoryFreqSweepEnabled; }
            set { this.FreqSweep.SweepConfig.FactoryFreqSweepEnabled = value; }
        }

        public bool DiscreteSweepEnabled
        {
            get { return this.FreqSweep.SweepConfig.DiscreteSweepEnabled; }
            set { this.FreqSweep.SweepConfig.DiscreteSweepEnabled = value; }
        }

        public PowerLevel SourcePower => this.FreqSweep.SweepConfig.SourcePower;

        public List<double> DiscreteSweepList
        {
            get { return this.FreqSweep.SweepConfig.DiscreteSweepList; }
            set { this.FreqSweep.SweepConfig.DiscreteSweepList = value; }
        }

        #endregion

        #region Events

        public event EventHandler FreqListChangedEvent;
        public event EventHandler TimeListChangedEvent;
        public event EventHandler DistanceListChangedEvent;
        public event EventHandler<OneParamEventArg<SweepDomainEnum>> SweepListChangedEvent;

        #endregion

        #region Methods

        /// <summary>
        /// Call after assigning FreqList. Raises FreqListChangedEvent if there are subscribers and
        /// records FreqList under the frequency key.
        /// </summary>
        public void InformFreqListUpdated()
        {
            this.FreqListChangedEvent?.Invoke(this, new EventArgs());
            this.UpdateSweepLists(SweepDomainEnum.Frequency, this.FreqList);
        }

        #endregion

        public Action UpdateFreqIndexDelegate { get; set; }

        #region ISweep<double> Members

        public ISweepValidator<double> SweepValidator
        {
            get { return this.FreqSweep.SweepValidator; }
            set { this.FreqSweep.SweepValidator = value; }
        }

        public IValidator<int> NumPointsValidator
        {
            get { return this.FreqSweep.NumPointsValidator; }
            set { this.FreqSweep.NumPointsValidator = value; }
        }

        #endregion

        /// <summary>
        /// Rebuilds FreqIndexes from the current NumPoints through Helper.GetIndexesList and writes
        /// a post-processing debug line. The constructor installs it as UpdateFreqIndexDelegate.
        /// </summary>
        public void HandleFreqIndexUpdate()
        {
            this.FreqIndexes = Helper.GetIndexesList(this.NumPoints);
            ZENDARO.Common.DebugTool.DebugOutput.WriteLine("UpdateFreqIndex", ZENDARO.Common.DebugTool.CategoryEnum.PostProcessing);
        }

        /// <summary>
        /// Validation and any range change are handled by the frequency sweep.
        /// </summary>
        public void ValidateAndUpdateSweepRange(double start, double stop, int datapoints)
        {
            this.FreqSweep.ValidateAndUpdateSweepRange(start, stop, datapoints);
        }

        public void ValidateAndUpdateStart(double value)
        {
            this.FreqSweep.ValidateAndUpdateStart(value);
        }

        public void ValidateAndUpdateStop(double value)
        {
            this.FreqSweep.ValidateAndUpdateStop(value);
        }

        public void ValidateAndUpdateDataPoints(int value)
        {
            this.FreqSweep.ValidateAndUpdateDataPoints(value);
        }

        public Action UpdateFlexcalNumPoints { get; set; }

        /// <summary>
        /// Inserts or replaces the list for the domain under the dictionary lock. It stores the
        /// same list object, so later in-place edits to that list show through SweepLists. The
        /// change event is raised after the lock is released.
        /// </summary>
        private void UpdateSweepLists(SweepDomainEnum key, List<double> val)
        {
            lock (this.sweepListDicSyncObject)
            {
                if (this.SweepLists.ContainsKey(key))
                {
                    this.SweepLists[key] = val;
                }
                else
                {
                    this.SweepLists.Add(key, val);
                }
            }

            this.SweepListChangedEvent.Fire(this, key);
        }
    }
}
