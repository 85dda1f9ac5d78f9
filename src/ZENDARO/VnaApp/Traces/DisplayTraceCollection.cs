/*
 * Holds the traces on display and answers questions about them under one SyncLock: the sweep
 * direction implied by their driving ports, the measurement mode, and whether any scalar or
 * time/distance-domain trace is present. SetTraces refills the constructor's list in place, so
 * anyone holding that list sees the new contents.
 */
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Traces
{
    internal class DisplayTraceCollection : IDisplayTraceCollection
    {
        private List<ITrace> _traces;

        /// <summary>
        /// The passed list becomes the backing store rather than being copied. The forward and
        /// reverse lists start empty, and ProcessTraces and SimulateTraces stay null until
        /// assigned.
        /// </summary>
        internal DisplayTraceCollection(List<ITrace> traces)
        {
            this.FwdTraces = new List<ITrace>();
            this.RevTraces = new List<ITrace>();
            this.SyncLock = new object();
            this._traces = traces;
        }

        #region Methods

        /// <summary>
        /// Returns the live list without taking SyncLock.
        /// </summary>
        public List<ITrace> Traces => this._traces;

        public void SetTraces(List<ITrace> traces)
        {
            lock (this.SyncLock)
            {
                this._traces.Clear();
                foreach (ITrace trace in traces)
                {
                    this._traces.Add(trace);
                }
            }
        }

        #endregion

        public SweepDirEnum DisplaySweepDir
        {
            get
            {
                SweepDirEnum dir;
                lock (this.SyncLock) { dir = this.GetDisplaySweepDir(); }
                return dir;
            }
        }

        public MeasurementMode MeasurementMode
        {
            get
            {
                MeasurementMode mode;
                lock (this.SyncLock) { mode = this.GetMeasurementMode(); }
                return mode;
            }
        }

        public bool AnyScalarTrace
        {
            get
            {
                bool anyScalar;
                lock (this.SyncLock)
                {
                    anyScalar = this._traces.Any(t => t.ResponseType == ResponseEnum.ScalarS21);
                }
                return anyScalar;
            }
        }

        public bool AnyTimeDomainTrace
        {
            get
            {
                bool anyTimeDomain;
                lock (this.SyncLock)
                {
                    // Both the time and distance sweep domains count here.
                    anyTimeDomain = this._traces.Any(t => t.SweepDomain == SweepDomainEnum.Distance ||
                                                 t.SweepDomain == SweepDomainEnum.Time);
                }
                return anyTimeDomain;
            }
        }

        public List<ITrace> FwdTraces { get; internal set; }
        public List<ITrace> RevTraces { get; internal set; }
        public List<ITrace> ProcessTraces { get; set; }
        public List<ITrace> SimulateTraces { get; set; }

        public SweepDirEnum SweepDir { get; set; }
        public object SyncLock { get; private set; }

        /// <summary>
        /// Called with SyncLock held. Port1-driven traces set bit 2, traces driven from any other
        /// port set bit 1, and the result minus one gives the direction. Other ports only gives 0,
        /// Port1 only gives 1, both give 2, and an empty list gives -1.
        /// </summary>
        private SweepDirEnum GetDisplaySweepDir()
        {
            ushort sweepDirVal = 0;
            foreach (var drivingPort in this._traces.Select(trace => trace.Response.DrivingPort))
            {
                if (drivingPort == ZENDARO.Core.MTEnum.PortNumberEnum.Port1)
                {
                    sweepDirVal |= 2;
                }
                else
                {
                    sweepDirVal |= 1;
                }
            }
            return (SweepDirEnum)(sweepDirVal - 1);
        }

        /// <summary>
        /// Called with SyncLock held. A single scalar S21 trace is enough to select PM mode for the
        /// whole display.
        /// </summary>
        private MeasurementMode GetMeasurementMode()
        {
            // A scalar (power sensor) trace needs the scalar measurement; every other response
            // is a ratio of the VNA receivers. The hardware knows the VNA, scalar (VSWR) and the
            // two VVM modes only.
            if (this._traces.Any(trace => trace.ResponseType == ResponseEnum.ScalarS21))
            {
                return MeasurementMode.PM;
            }
            return MeasurementMode.Vna;
        }
    }
}
