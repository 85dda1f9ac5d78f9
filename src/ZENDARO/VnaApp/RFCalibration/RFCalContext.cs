/*
 * Holds the shared state of an RF calibration: coefficient collections, existing calibration info,
 * sweep and point-count validators for the cal-off, fixed cal-on, adjustable cal-on and
 * interpolated cases, and the standard and flex calibration objects. The constructor takes the
 * cal-off validators from the sweep context and creates empty calibrated and interpolated
 * collections. The With methods return the same instance so they can be chained to add the other
 * validators and the factory query. LoadFactoryCal needs WithFactoryCal first, because it reads
 * through the stored query. It copies the interpolated validators into FactoryCalInfo, so
 * WithInterpolationValidator should also run first.
 */
using System.Collections.Generic;
using ZENDARO.Common.Validations;
using ZENDARO.Ham.Vna;
using ZENDARO.SysServices.SystemLogs;
using static ZENDARO.VnaApp.IntMTConstants;
using System.Globalization;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class RFCalContext : IRFCalContext
    {
        private ISystemLog _systemLog;
        private IHamQuery _hamQuery;

        internal RFCalContext(IRFCalInput rfCalInput, ICal standardCal, ICal flexCal)
        {
            _systemLog = rfCalInput.SystemLog;

            // Only these two collections start out created; RFCalActiveCoefficients and
            // FactoryCalCoefficients stay null until they are assigned or loaded.
            CalibratedCoefficients = new RFCalCoefficientCollection();
            InterpolatedCoefficients = new RFCalCoefficientCollection();

            // The cal-off validators are the same references the sweep context exposes, not
            // separate copies.
            CalOffSweepValidator = rfCalInput.SweepContext.SweepValidator;
            CalOffNumPointsValidator = rfCalInput.SweepContext.NumPointsValidator;

            StandardCal = standardCal;
            FlexCal = flexCal;
        }

        /// <summary>
        /// Stores the fixed cal-on validators together with the action list used to tell whether
        /// the stimulus changed.
        /// </summary>
        internal RFCalContext WithFixedCalOnValidator(ISweepValidator<double> calOnSweepValidator,
            IValidator<int> calOnNumPointsValidator, List<ActionFlag> calOnActions)
        {
            FixedCalOnSweepValidator = calOnSweepValidator;
            FixedCalOnNumPointsValidator = calOnNumPointsValidator;
            CalOnActions = calOnActions;
            return this;
        }

        internal RFCalContext WithAdjustableCalOnValidator(ISweepValidator<double> calOnSweepValidator,
            IValidator<int> calOnNumPointsValidator)
        {
            AdjustableCalOnSweepValidator = calOnSweepValidator;
            AdjustableCalOnNumPointsValidator = calOnNumPointsValidator;
            return this;
        }

        internal RFCalContext WithInterpolationValidator(ISweepValidator<double> interpolatedCalSweepValidator,
            IValidator<int> interpolatedNumPointsValidator)
        {
            InterpolatedCalSweepValidator = interpolatedCalSweepValidator;
            InterpolatedCalNumPointsValidator = interpolatedNumPointsValidator;
            return this;
        }

        /// <summary>
        /// The query stored here is the only source LoadFactoryCal reads from.
        /// </summary>
        internal RFCalContext WithFactoryCal(IHamQuery hamQuery)
        {
            _hamQuery = hamQuery;
            return this;
        }

        #region IRFCalContext Members

        public IRFCalCoefficientCollection RFCalActiveCoefficients { get; set; }

        public IRFCalCoefficientCollection CalibratedCoefficients { get; private set; }

        public IRFCalCoefficientCollection InterpolatedCoefficients { get; private set; }

        public IRFCalCoefficientCollection FactoryCalCoefficients { get; private set; }

        public IExistingRFCalInfo UserCalInfo { get; set; }

        public IExistingRFCalInfo FactoryCalInfo { get; set; }

        //General calibration target criteria using several terms
        public ISweepValidator<double> FixedCalOnSweepValidator { get; private set; }

        public ISweepValidator<double> AdjustableCalOnSweepValidator { get; private set; }

        public ISweepValidator<double> InterpolatedCalSweepValidator { get; private set; }

        public ISweepValidator<double> CalOffSweepValidator { get; private set; }

        //Calibration target criteria
        public IValidator<int> FixedCalOnNumPointsValidator { get; private set; }

        public IValidator<int> AdjustableCalOnNumPointsValidator { get; private set; }

        public IValidator<int> InterpolatedCalNumPointsValidator { get; private set; }

        public IValidator<int> CalOffNumPointsValidator { get; private set; }

        //List of actions that would determine if there are any changes to the stimulus
        public List<ActionFlag> CalOnActions { get; private set; }

        // Data members of the RFCalibration context
        public ICal StandardCal { get; private set; }

        public ICal FlexCal { get; private set; }

        public bool LoadFactoryCal()
        {
            int dataLength = 0;
            // dataLength is filled in by the query through the ref argument.
            byte[] coefficientBytes = _hamQuery.GetFactoryDefaultCalibration(ref dataLength);

            // Empty or missing data clears both factory fields, so no factory calibration from an
            // earlier load survives a failed read.
            if (coefficientBytes == null || dataLength <= 0)
            {
                ClearFactoryCal();
                return false;
            }

            FactoryCalCoefficients = new RFCalCoefficientCollection(coefficientBytes, dataLength);

            // When the parsed bytes yield no CalInfo, the method returns false with the new
            // collection kept and FactoryCalInfo left as it was.
            if (FactoryCalCoefficients.CalInfo == null)
                return false;

            // Start is the first frequency, and stop is the last; with NumPoints 1 both are
            // FrequencyList[0]. The remaining fields are fixed: a full one-port flex calibration
            // on port 1, linear sweep, step line, high power, and constant values for IFBW and
            // temperature.
            FactoryCalInfo = new ExistingRFCalInfo
                {
                    NumPointsValidator = InterpolatedCalNumPointsValidator,
                    SweepValidator = InterpolatedCalSweepValidator,
                    CalPoints = FactoryCalCoefficients.NumPoints,
                    StartFrequency = FactoryCalCoefficients.FrequencyList[0],
                    StopFrequency = FactoryCalCoefficients.NumPoints > 1
                                        ? FactoryCalCoefficients.FrequencyList[FactoryCalCoefficients.NumPoints - 1]
                                        : FactoryCalCoefficients.FrequencyList[0],
                    CalMethod = VnaEnum.CalMethod.OnePort,
                    LineType = VnaEnum.LineType.StepLine,
                    CalType = VnaEnum.CalType.FullOnePort,
                    PortSelection = ZENDARO.Core.MTEnum.PortNumberEnum.Port1,
                    IsFlexCal = true,
                    IsScalar = false,
                    IncludeIsolation = false,
                    CalValidStatus = true,
                    CalSweepType = VnaEnum.SweepTypeEnum.LinearFrequencySweep,
                    IFBW = -999d,
                    SrcPower = VnaEnum.PowerLevel.High,
                    CalibratedTemperature = -999f,
                    CalibratedTerms = new List<VnaEnum.SparamSXPEnum>(1),
                    Model =  _systemLog.ModelNumberProperty,
                    SerialNumber = _systemLog.ExternalSerialNumberProperty.ToString(CultureInfo.InvariantCulture),
                };
            // The list was created empty with capacity 1, so after this add it holds S11 only.
            FactoryCalInfo.CalibratedTerms.Add(VnaEnum.SparamSXPEnum.S11);
            return true;
        }

        /// <summary>
        /// Also called by LoadFactoryCal on empty data; afterwards both factory properties are
        /// null.
        /// </summary>
        public void ClearFactoryCal()
        {
            FactoryCalInfo = null;
            FactoryCalCoefficients = null;
        }

        #endregion
    }
}
