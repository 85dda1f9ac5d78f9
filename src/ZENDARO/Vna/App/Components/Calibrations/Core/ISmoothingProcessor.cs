/*
 * Contract for smoothing: build a window for a given point count, smooth a start-to-stop range
 * while adjusting the display bounds by ref, and abort.
 */
using System.Collections.Generic;

namespace ZENDARO.Vna.App.Components.Calibrations.Core {
    public interface ISmoothingProcessor {
        List<double> CalcSmoothingWindow(int myPts);
        void PerformSmoothing(ref int displayStart, ref int displayStop, int myStart, int myStop, SmoothingSetups smthSetups);
        void Abort();
    }
}
