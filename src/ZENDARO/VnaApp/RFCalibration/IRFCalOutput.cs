/*
 * Exposes what RF calibration provides to the app: the calibrator, the InstaCal controller, a
 * post-processing control and a delegate that yields action contexts.
 */
using System.Collections.Generic;
using ZENDARO.Core.PostProcessings;

namespace ZENDARO.VnaApp.RFCalibration
{
    public interface IRFCalOutput
    {
        IRFCalibrator RFCalibrator { get; }
        IRFInstaCal RFInstaCal { get; }
        IPostProcessingControl RFCalProcessingControl { get; }
        /// <summary>
        /// A delegate, not a stored list, so each call gives the list as it stands when invoked.
        /// </summary>
        System.Func<List<IRFCalActionContext>> GetRFCalActionContext { get; }
    }
}
