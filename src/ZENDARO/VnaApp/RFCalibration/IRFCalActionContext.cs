using ZENDARO.Common.Generic;

namespace ZENDARO.VnaApp.RFCalibration {
    /// <summary>
    /// The primary job of RFCalibrator is not just to create interpolation context, but also decide
    /// wether to use different IRFCalActionContext or not, so the IRFCalActionContext design must be flexible
    /// to accomandate to RFCalibrator
    /// </summary>
    public interface IRFCalActionContext {
        /// <summary>
        /// Created an IRFCalibrationMedium from a CalibrationState
        /// </summary>
        void InitializeBaseCal();
        /// <summary>
        /// Steps in a calibration: build the base, perform it, interpolate it to new frequencies,
        /// and recall it.
        /// </summary>
        void PerformCal();

        void PerformInterpolation();

        /// <summary>
        /// Applies a change of application frequencies to the active calibration.
        /// </summary>
        void AppFreqChange();

        /// <summary>
        /// Returns false when no calibration could be recalled.
        /// </summary>
        bool RecallCal();

    }

}
