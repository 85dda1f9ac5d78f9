namespace ZENDARO.VnaApp.RFCalibration
{
    using ZENDARO.VnaApp.RFCalibration.Factory;
    
    /// <summary>
    /// This class performs pre-experiment tasks in standard calibration for RF sweep.
    /// </summary>
    internal class CalRepositryStandard : CalRepositryBase
    {
        internal CalRepositryStandard(IRFCalInput rfCalInput, 
                                      ICalModuleCreator calCreator,
                                      IRFCalSetting calSetting,
                                      IRFCalContext rfCalContext)
            : base(rfCalInput, calCreator, calSetting, rfCalContext)
        {          
            // This class considers only Standard Calibration.
            // No Calibration is not considered here.
            CalObject = rfCalContext.StandardCal;        
        }

        /// <summary>
        /// Standard calibration always uses the standard cal object set in the constructor, so the
        /// flex flag is ignored.
        /// </summary>
        protected override void SetCalObject(bool isFlexCal)
        {
        }

        protected override void HandleFreqIndexUpdateWithCalOn(IRFCalCoefficientCollection activeCoefColl)
        {
            // When Cal on after running sweep with Cal off, the frequency index is updated
            // with the active coefficients which are based on the current sweep settings.
            SweepContext.UpdateFreqIndexDelegate = () =>
                {
                    UpdateFreqIndexWithCalOn(activeCoefColl);
                };

            // This also will trigger sweep since it informs sweep needs to be repeated.
            InformApplicationAction(IntMTConstants.ActionFlag.InfoCalParamUpdated);
        }

        protected override void UpdateCalOnSweepValidator()
        {
            // Update CalOn validator so that the sweep range parameters are updated accordingly and those can be used in sweep setup.
            UpdateCalOnSweepActions(CalOnSweepValidator, CalOnNumPointsValidator);            

            // Both validators are swapped in together so range and point count checks come from
            // the same CalOn state.
            SweepContext.SweepValidator = CalOnSweepValidator;
            SweepContext.NumPointsValidator = CalOnNumPointsValidator;

            Common.DebugTool.DebugOutput.WriteLine("UpdateCalOnSweepValidatorForStandardCal", Common.DebugTool.CategoryEnum.Execution);

        }

        /// <summary>
        /// Validates calibration coefficients and updates the number of point
        /// if the minimum number of cal coefficients in the collection is smaller than the number of points
        /// The static number of points is valid only when the the static number of points is same as factory number of points
        /// In this case, the static number of points was set when AT or DT module is running.
        /// </summary>
        public override void ValidateCalCoeffs()
        {         
            // When validation skipping is allowed, the sweep point count is left exactly as set,
            // even if it exceeds the calibrated points.
            if (AllowCalCoeffValidateSkipped)
            {
                return;
            }

            // A count above the calibrated points, or one still equal to the factory default, is
            // replaced by the calibration's own count. For example, 1001 requested against 401
            // calibrated points becomes 401.
            if (SweepContext.NumPoints > CoefficientsCollection.NumPoints ||
                SweepContext.NumPoints == SweepContext.FactoryNumPoints)
            {
                SweepContext.NumPoints = CoefficientsCollection.NumPoints;
                return;
            }
            
            // A single point passes unchanged only when the sweep allows single point sweeps;
            // otherwise it goes through the CalOn validator like any other count.
            if (SweepContext.NumPoints == 1)
            {
                // AllowSinglePointSweep is false if the sweep type is Log, power or CW mode
                // For linear or PhaseOffset, allow single point sweep
                if (!SweepContext.AllowSinglePointSweep)
                {
                    ValidateAndUpdateDataPoint(SweepContext.NumPoints);
                }
            }

            else
            {
                ValidateAndUpdateDataPoint(SweepContext.NumPoints);
            }
        }

        /// <summary>
        /// Validates number points if the active calibration is standard calibration.
        /// </summary>
        /// <param name="numPoints">
        /// This is the static number of points for AT or DT module to run.
        /// </param>
        private void ValidateAndUpdateDataPoint(int numPoints)
        {
            int allowedNumPoint;
            // The validator decides the count actually used, and the sweep takes that value rather
            // than the requested one.
            CalOnNumPointsValidator.Validate(numPoints, out allowedNumPoint);
            SweepContext.NumPoints = allowedNumPoint;
        }

        /// <summary>
        /// This function initializes the base calibration coefficients for AT or DT module to perform sweep.
        /// It is called by AT or DT module.
        /// </summary>
        public override void PerformInterpolation()
        {
            // Without a calibration there are no base coefficients to initialise, so the call does
            // nothing.
            if (!IsCalExist())
            {
                return;
            }
            
            InitBaseCalCoeff(BaseCal);
        }   
    }    
}        
