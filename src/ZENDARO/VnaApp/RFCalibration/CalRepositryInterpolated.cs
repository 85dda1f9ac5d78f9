using ZENDARO.VnaApp.RFCalibration.Factory;

namespace ZENDARO.VnaApp.RFCalibration
{    
    /// <summary>
    /// This class performs pre-experiment tasks in interpolated calibration for RF sweep.
    /// </summary>
    internal class CalRepositryInterpolated : CalRepositryBase
    {
        internal CalRepositryInterpolated(IRFCalInput rfCalInput, 
                                          ICalModuleCreator calCreator,
                                          IRFCalSetting calSetting,
                                          IRFCalContext rfCalContext)
            : base(rfCalInput, calCreator, calSetting, rfCalContext)
        {
            // CalObject is not set to the standard cal in case of FlexCal
            CalObject = calSetting.FlexCal ? RfCalContext.FlexCal : RfCalContext.StandardCal;            
        }

        protected override void SetCalObject(bool isFlexCal)
        {
            // Switching between flex and standard cal changes which calibration the following
            // interpolation reads its error terms from.
            CalObject = isFlexCal ? RfCalContext.FlexCal : RfCalContext.StandardCal;            
        }

        protected override void HandleFreqIndexUpdateWithCalOn(IRFCalCoefficientCollection activeCoefColl)
        {
            // Interpolated coefficients are rebuilt for every sweep, so the cal-off index update
            // is reused instead of the active collection.
            SweepContext.UpdateFreqIndexDelegate = UpdateFreqIndexWithCalOffDelegate;

            // Inform the application that the sweep needs to be repeated.
            // This also will trigger sweep.
            InformApplicationAction(IntMTConstants.ActionFlag.InfoCalParamUpdated);
        }

        protected override void UpdateCalOnSweepValidator()
        {
            // Update CalOn validator so that the sweep range parameters are updated accordingly and those can be used in sweep setup.
            UpdateCalOnSweepActions(InterpolatedCalSweepValidator, InterpolatedCalNumPointsValidator);
            
            // These validators replace the CalOn ones, so point counts are not tied to the
            // calibrated points.
            SweepContext.SweepValidator = InterpolatedCalSweepValidator;
            SweepContext.NumPointsValidator = InterpolatedCalNumPointsValidator;
        }

        /// <summary>
        /// This function performs cal coefficient validation skip, becasue it is not applicable with interpolated cal
        /// </summary>
        public override void ValidateCalCoeffs()
        {
        }

        /// <summary>
        /// This function performs interpolation and saves data into memory buffer for AT or DT module to perform sweep.
        /// It is called by AT or DT module.
        /// The interpolated coefficient table is created for the application number of points.
        /// </summary>
        public override void PerformInterpolation()
        {
            // If no calibration exists, it could be user has been canceled calibration when running app or current cal kit is none.
            // We should not perform interpolation. If not, the test is hanging.
            if (!IsCalExist())
            {
                return;
            }

            // Get the current list of error terms.
            // Create number of point for interpolation
            // InterpolativeCoefficientCollection saves the result of interpolation
            ((RFCalCoefficientCollection)InterpolativeCoefficientCollection).CreateCoefficientTable(BaseCal.GetErrorTerms(),
                                                                         RFCalInput.PostProcessingParam.ApplicationNumPoints);

            // Fill freq list in terms.
            AssignFreqListToCoeff(InterpolativeCoefficientCollection);
            // The collection becomes active before it holds interpolated values; it is filled by
            // the next call on the same object.
            ActiveCoefficientsCollection = InterpolativeCoefficientCollection;

            // Interpolation is performed here and resuls are saved in the InterpolativeCoefficientCollection
            BaseCal.PerformInterpCal(CoefficientsCollection, InterpolativeCoefficientCollection); 
            Common.DebugTool.DebugOutput.WriteLine("--PerformInterpCal--", Common.DebugTool.CategoryEnum.RFCal);

            InitBaseCalCoeff(BaseCal);
        }
    }       
}
