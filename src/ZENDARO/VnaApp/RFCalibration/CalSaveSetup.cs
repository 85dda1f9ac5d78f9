/*
 * Snapshot of five sweep settings. Capture copies them out of a sweep context and returns itself,
 * so it can be created and filled in one expression. Recover writes the same five values back,
 * which is how StandardCal restores the sweep after a calibration changes it.
 */
using ZENDARO.VnaApp.Sweeps;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class CalSaveSetup : ICalSaveSetup
    {
        public double StartFreq { get; set; }

        public double StopFreq { get; set; }

        public int NumOfPoints { get; set; }

        public bool RFImmunityState { get; set; }

        public double IFBW { get; set; }

        public ICalSaveSetup Capture(ISweepContext sweepContext)
        {
            StartFreq = sweepContext.StartFreq;
            StopFreq = sweepContext.StopFreq;
            NumOfPoints = sweepContext.NumPoints;
            RFImmunityState = sweepContext.RFImmunityOn;
            IFBW = sweepContext.IFBW;
            return this;
        }

        public void Recover(ISweepContext sweepContext)
        {
            sweepContext.StartFreq = StartFreq;
            sweepContext.StopFreq = StopFreq;
            sweepContext.NumPoints = NumOfPoints;
            sweepContext.RFImmunityOn = RFImmunityState;
            sweepContext.IFBW = IFBW;
        }
    }
}
