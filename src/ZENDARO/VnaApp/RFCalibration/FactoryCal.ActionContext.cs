namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// The calibration steps of the factory calibration. Its coefficients were measured at the
    /// factory, so the base cal comes from the stored factory data and "performing" it means
    /// resampling those coefficients onto the present sweep.
    /// </summary>
    internal partial class FactoryCal
    {
        public void InitializeBaseCal()
        {
            LoadFactoryCal();
        }

        public void PerformCal()
        {
            PerformInterpolation();
        }

        public bool RecallCal()
        {
            return LoadFactoryCal();
        }
    }
}
