using System;
using System.Collections.Generic;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.CalKits;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// This structure holds the operational output form a cal operation
    /// </summary>
    class RfCalOutput : IRFCalOutput
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calibrator">The RF calibrator object</param>
        /// <param name="rfCalProcessingControl">The control method for post processing</param>
        /// <param name="instaCal">The instant calibration object</param>
        internal RfCalOutput(IRFCalibrator calibrator, IPostProcessingControl rfCalProcessingControl, IRFInstaCal instaCal)
        {
            // Calibrator and processing control are stored as given, null included; only the
            // instant calibration is tested.
            RFCalibrator = calibrator;
            RFCalProcessingControl = rfCalProcessingControl;
            // A null instaCal is skipped, so RFInstaCal stays null; callers must check it before
            // use.
            if (instaCal != null) RFInstaCal = instaCal;
        }

        ///<inheritdoc/>
        public IRFCalibrator RFCalibrator { get; private set; }

        ///<inheritdoc/>
        public IPostProcessingControl RFCalProcessingControl { get; private set; }

        /// <inheritdoc/>
        public IRFInstaCal RFInstaCal { get; private set; }

        /// <inheritdoc/>
        public Func<List<IRFCalActionContext>> GetRFCalActionContext { get; internal set; }
    }
}
