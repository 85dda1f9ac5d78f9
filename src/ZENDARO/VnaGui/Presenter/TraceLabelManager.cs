/*
 * Holds trace label state: start and stop label dictionaries per sweep domain, seeded with empty
 * strings, plus calibration flags, response lists and a trace collection whose members each
 * refresh their DC trace label in UpdateTraceLabels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.VnaApp.VnaEnum;
namespace ZENDARO.VnaGui.Presenter
{
    public class TraceLabelManager : ITraceLabelManager
    {
        #region Constructors
        /// <summary>
        /// A null domain list returns early and leaves StartLabels and StopLabels null, so readers
        /// must handle null; a duplicate domain makes Add throw ArgumentException.
        /// </summary>
        internal TraceLabelManager(IEnumerable<SweepDomainEnum> availableSweepDomains)
        {
            if (availableSweepDomains == null)
            {
                return;
            }

            // Count enumerates the sequence once to presize both dictionaries, and the loop
            // enumerates it again.
            var count = availableSweepDomains.Count();
            StartLabels = new Dictionary<SweepDomainEnum, string>(count);
            StopLabels = new Dictionary<SweepDomainEnum, string>(count);
            foreach (var sdEnum in availableSweepDomains)
            {
                StartLabels.Add(sdEnum, string.Empty);
                StopLabels.Add(sdEnum, string.Empty);
            }
        }

        #endregion

        #region Properties
        internal Dictionary<SweepDomainEnum, string> StartLabels { get; private set; }
        internal Dictionary<SweepDomainEnum, string> StopLabels { get; private set; }
        internal string CableLabel { get; set; }
        /// <summary>
        /// Not assigned by this class, so it stays null until set from outside.
        /// </summary>
        internal Dictionary<TraceEnum, string> TimeResponseLabels { get; set; }
        #endregion

        #region ITraceLabelManager Interface

        public bool UserCalOn { get; set; }
        public bool UserCalForcedOff { get; set; }

        public bool ReadyCalOn { get; set; }

        public bool ReadyCalExists { get; set; }

        public string TempOutOfRangeStr { get; set; }

        public List<ResponseEnum> UserCalibratedResponses { get; set; }

        public List<ResponseEnum> DefaultCalibratedResponses { get; set; }
        internal TraceCollection PresenterTraces { get; set; }
        /// <summary>
        /// Does nothing until PresenterTraces is assigned; otherwise it updates each trace in
        /// collection order.
        /// </summary>
        public void UpdateTraceLabels()
        {
            if (PresenterTraces == null)
            {
                return;
            }

            foreach (var trace in PresenterTraces)
            {
                trace.UpdateDCTraceLabel();
            }

        }
        #endregion
    }
}
