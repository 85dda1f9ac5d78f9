/*
 * Tracks which sweep axis a trace shows (frequency, time or distance) and keeps _activeSweepList
 * pointing at the matching list in the sweep context's shared dictionary. It listens to
 * sweep-context and time-domain events, re-selects the list, and re-raises narrower events of its
 * own. The domain changes only through TimeDomainTraceSetup events: time domain on selects Time or
 * Distance by DisplayType, and off selects Frequency. Assigning a new setup moves the
 * subscriptions from the old object to the new one.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Vna.App.TimeDomains;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum; 

#endregion

namespace ZENDARO.VnaApp.Traces
{
    /// <summary>
    /// Handles all subsystems' control that is interested to this.
    /// </summary>
    internal  class TraceDisplayMode : ITraceDisplayMode
    {
        #region Constructors

        internal TraceDisplayMode(ISweepContext sweepContext)
        {
            // Stores the dictionary reference, so lists later placed in the sweep context's
            // dictionary are seen by the lookups here.
            SweepLists = sweepContext.SweepLists;
            sweepContext.SweepListChangedEvent += SweepContextSweepListChangedEvent;
            sweepContext.FreqListChangedEvent += SweepContextFreqListChangedEvent;

            SweepDomain = SweepDomainEnum.Frequency;
            // The first list is read from FreqList, not from the SweepLists dictionary.
            _activeSweepList = sweepContext.FreqList;
        }

        #endregion

        #region Sweep Lists

        private void SweepContextFreqListChangedEvent(object sender, EventArgs e)
        {
            // A frequency list change is forwarded only while the frequency domain is shown.
            if (SweepDomain == SweepDomainEnum.Frequency)
            {
                ActiveFreqListChangedEvent.Fire(this);
            }
        }

        private void SweepContextSweepListChangedEvent(object sender, OneParamEventArg<SweepDomainEnum> e)
        {
            // Changes to another domain's list are ignored, so the active list and its event
            // follow only the shown domain.
            if (e.Arg1 == SweepDomain)
            {
                _activeSweepList = SweepLists[SweepDomain];
                ActiveSweepListChangedEvent.Fire(this);
            }
        }

        private Dictionary<SweepDomainEnum, List<Double>> SweepLists { get; set; }

        #endregion

        #region Implementation of ITraceDisplayMode

        public SweepDomainEnum SweepDomain { get; internal set; }

        public Double SweepStart
        {
            // Returns the first element, not the minimum. An empty list throws
            // ArgumentOutOfRangeException. Example: for {1e6, 2e6, 3e6}, start is 1e6 and stop is
            // 3e6.
            get { return ActiveSweepList[0]; }
        }

        public Double SweepStop
        {
            // Returns the last element. An empty list gives index -1 and throws
            // ArgumentOutOfRangeException.
            get { return ActiveSweepList[ActiveSweepList.Count - 1]; }
        }

        #endregion

        #region Time Domain Setup

        private ITimeDomainSetup _timeDomainSetup;

        internal ITimeDomainSetup TimeDomainSetup
        {
            get { return _timeDomainSetup; }
            set
            {
                // Unsubscribes from the old setup first so it no longer drives this object.
                // Assigning null throws NullReferenceException at the subscribe lines. Both list
                // events share one handler.
                if (_timeDomainSetup != null)
                {
                    _timeDomainSetup.DistSweepListChangedEvent -= TimeDomainSweepListChangedEvent;
                    _timeDomainSetup.TimeSweepListChangedEvent -= TimeDomainSweepListChangedEvent;
                }
                _timeDomainSetup = value;
                _timeDomainSetup.DistSweepListChangedEvent += TimeDomainSweepListChangedEvent;
                _timeDomainSetup.TimeSweepListChangedEvent += TimeDomainSweepListChangedEvent;
            }
        }

        private ITimeDomainTraceSetup _timeDomainTraceSetup;

        internal ITimeDomainTraceSetup TimeDomainTraceSetup
        {
            get { return _timeDomainTraceSetup; }
            set
            {
                // Same swap as above. Both events route to NotifySweepDomainChange.
                if (_timeDomainTraceSetup != null)
                {
                    _timeDomainTraceSetup.TimeDomainIsOnEvent -= TimeDomainTraceSetupTimeDomainTraceIsOnEvent;
                    _timeDomainTraceSetup.DisplayTypeChangedEvent -= TimeDomainTraceSetupDisplayTypeChangedEvent;
                }
                _timeDomainTraceSetup = value;
                _timeDomainTraceSetup.TimeDomainIsOnEvent += TimeDomainTraceSetupTimeDomainTraceIsOnEvent;
                _timeDomainTraceSetup.DisplayTypeChangedEvent += TimeDomainTraceSetupDisplayTypeChangedEvent;
            }
        }

        private void TimeDomainSweepListChangedEvent(object sender, EventArgs e)
        {
            // Re-reads the list for the current domain. Distance raises the distance event; any
            // other domain, Frequency included, raises ActiveTimeListChangeEvent.
            _activeSweepList = SweepLists[SweepDomain];
            if (SweepDomain == SweepDomainEnum.Distance)
            {
                ActiveDistanceListChangedEvent.Fire(this);
            }
            else
            {
                ActiveTimeListChangeEvent.Fire(this);
            }
        }

        private void TimeDomainTraceSetupDisplayTypeChangedEvent(object sender, OneParamEventArg<TDDisplayUnitEnum> e)
        {
            NotifySweepDomainChange();
        }

        private void TimeDomainTraceSetupTimeDomainTraceIsOnEvent(object sender, OneParamEventArg<Boolean> e)
        {
            NotifySweepDomainChange();
        }

        public event EventHandler<OneParamEventArg<SweepDomainEnum>> SweepDomainChangedEvent;

        private List<Double> _activeSweepList;

        public List<Double> ActiveSweepList
        {
            get { return _activeSweepList; }
        }

        public event EventHandler ActiveSweepListChangedEvent;

        /// <summary>
        /// Occurs when active frequency list is changed.
        /// </summary>
        public event EventHandler ActiveFreqListChangedEvent;

        /// <summary>
        /// Occurs when active distance list is changed.
        /// </summary>
        public event EventHandler ActiveDistanceListChangedEvent;

        /// <summary>
        /// Occurs when active time list is changed.
        /// </summary>
        public event EventHandler ActiveTimeListChangeEvent;

        private void NotifySweepDomainChange()
        {
            // The switch has no default, so a DisplayType other than Time or Distance leaves
            // SweepDomain unchanged while time domain is on.
            if (TimeDomainTraceSetup.IsTimeDomainOn)
            {
                switch (TimeDomainTraceSetup.DisplayType)
                {
                    case TDDisplayUnitEnum.Time:
                        SweepDomain = SweepDomainEnum.Time;
                        break;
                    case TDDisplayUnitEnum.Distance:
                        SweepDomain = SweepDomainEnum.Distance;
                        break;
                }
            }
            else
            {
                SweepDomain = SweepDomainEnum.Frequency;
            }

            // A domain missing from the dictionary throws KeyNotFoundException.
            _activeSweepList = SweepLists[SweepDomain];

            // Both events fire on every call, even when the domain did not change. The domain
            // event fires first, so listeners see the new domain before the list notice.
            SweepDomainChangedEvent.Fire(this, SweepDomain);
            ActiveSweepListChangedEvent.Fire(this);
        }

        #endregion
    }
}
