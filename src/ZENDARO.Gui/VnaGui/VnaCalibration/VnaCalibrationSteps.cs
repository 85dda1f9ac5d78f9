/*
 * Holds the data for one calibration step: its key name and key, type, number, description,
 * status, port, measurement kind and whether the step is required. It uses internal mutable
 * auto-properties and has no logic of its own.
 */
namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    using static ZENDARO.Core.MTEnum;
    using static ZENDARO.VnaApp.VnaEnum;

    /// <summary>
    /// The vna calibration steps.
    /// </summary>
    public class VnaCalibrationSteps
    {
        #region Public Properties

        internal string KeyName { get; set; }

        internal CalStepType StepType { get; set; }

        internal int StepNum { get; set; }

        internal string StepDescription { get; set; }

        internal CalStepStatusEnum StepStatus { get; set; }

        internal PortNumberEnum Port { get; set; }

        internal CalMeasurementType Measurement { get; set; }

        internal bool IsRequired { get; set; }

        internal CalStepKey Key { get; set; }

        #endregion
    }
}
