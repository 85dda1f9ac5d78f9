/*
 * Presents calibration inputs to the calibration core by reading through to three sources given at
 * construction. Post-processing parameters, S-parameter data and sweep context come from the
 * calibration input, and the coefficients come from the context's active set. The settings object
 * is returned as passed. Nothing is copied, so each read reflects the current state of those
 * sources.
 */
namespace ZENDARO.VnaApp.RFCalibration
{
    using Calibrations.Core;

    using Datas;

    using PostProcessings;

    using Sweeps;

    internal class CalCoreInput : ICalCoreInput
    {
        private IRFCalInput rfCalInput;

        private IRFCalContext rfCalContext;

        private IRFCalSetting rfCalSetting;

        internal CalCoreInput(IRFCalInput rfCalInput, IRFCalContext rfCalContext, IRFCalSetting calSetting)
        {
            this.rfCalInput = rfCalInput;
            this.rfCalContext = rfCalContext;
            this.rfCalSetting = calSetting;
        }

        #region Public Properties

        public IVnaPostProcessingParam PostProcessingParam
        {
            get
            {
                return this.rfCalInput.PostProcessingParam;
            }
        }

        public IRFCalCoefficientCollection RFCalCoefficients
        {
            get
            {
                // Read on each access, so if the context's active coefficient set changes, the
                // next caller sees the new set.
                return this.rfCalContext.RFCalActiveCoefficients;
            }
        }

        public ISParamDataCollection SParamData
        {
            get
            {
                return this.rfCalInput.SParamData;
            }
        }

        public ISweepContext SweepContext
        {
            get
            {
                return this.rfCalInput.SweepContext;
            }
        }

        public IRFCalSetting CalSetting
        {
            get
            {
                return this.rfCalSetting;
            }
        }

        #endregion
    }
}
