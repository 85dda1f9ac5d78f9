/*
 * Read-only start and stop frequency, point count, RF immunity and IF bandwidth; Capture takes a
 * sweep context and returns a setup, and Recover takes a context.
 */
using ZENDARO.Core;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal interface ICalSaveSetup
    {
        double StartFreq { get; }
        double StopFreq { get; }
        int NumOfPoints { get; }
        bool RFImmunityState { get; }
        double IFBW { get; }
        ICalSaveSetup Capture(ISweepContext sweepContext);
        void Recover(ISweepContext sweepContext);
    }
}
