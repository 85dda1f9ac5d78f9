/*
 * Calibration context holding interpolated, active, calibrated and factory coefficient
 * collections, of which only the active one is settable, along with user and factory cal info. It
 * pairs sweep and point-count validators for cal off, fixed cal on, adjustable cal on and
 * interpolated cal. It also exposes the cal-on action flags, StandardCal and FlexCal, and factory
 * cal load and clear.
 */
using System.Collections.Generic;
using ZENDARO.Common.Validations;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal interface IRFCalContext
    {
        IRFCalCoefficientCollection InterpolatedCoefficients { get; }
        IRFCalCoefficientCollection RFCalActiveCoefficients { get; set; }
        IRFCalCoefficientCollection CalibratedCoefficients { get; }
        IRFCalCoefficientCollection FactoryCalCoefficients { get; }

        IExistingRFCalInfo UserCalInfo { get; set; }
        IExistingRFCalInfo FactoryCalInfo { get; set; }
        ISweepValidator<double> FixedCalOnSweepValidator { get; }
        ISweepValidator<double> CalOffSweepValidator { get; }
        ISweepValidator<double> InterpolatedCalSweepValidator { get; }
        IValidator<int> FixedCalOnNumPointsValidator { get; }
        IValidator<int> InterpolatedCalNumPointsValidator { get; }
        IValidator<int> CalOffNumPointsValidator { get; }
        List<ActionFlag> CalOnActions { get; }
        ISweepValidator<double> AdjustableCalOnSweepValidator { get; }
        IValidator<int> AdjustableCalOnNumPointsValidator { get; }
        ICal StandardCal { get; }
        ICal FlexCal { get; }
        bool LoadFactoryCal();
        void ClearFactoryCal();
    }
}
