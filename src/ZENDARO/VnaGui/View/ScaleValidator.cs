/*
 * Validates vertical scale settings in one of two modes, chosen by constructor. The top/bottom
 * mode treats the two edges as a sweep and maps them to start and stop according to
 * IsTopGreaterThanBottom. The resolution/reference mode keeps separate range-and-precision
 * validators. Each spec property setter rebuilds its validator, so a spec and its validator never
 * drift apart. ValidateTop and ValidateBottom pass a ScalingUnit through delegates chosen once in
 * the constructor. The sweep validator may then adjust both edges, and the caller receives them
 * back through ref and out parameters. Clone detects the mode from which specs are set.
 */
namespace ZENDARO.VnaGui.View
{
    using System;
    
    using Common.Validations;

    using Common.PostSharp;
    using Extensions;

    using VnaApp.Scalings;

    [DebuggerOnlyTrace]
    public class ScaleValidator : IScaleValidator
    {
        /// <summary>
        /// These three delegates are set only by the top/bottom constructor. They fix the
        /// top/bottom-to-start/stop mapping once, so the validate methods need no branching.
        /// </summary>
        private readonly Func
        <float, float, ScalingUnit, ValidationResult> _validateTopDelegate;

        private readonly Func
        <float, float, ScalingUnit, ValidationResult> _validateBottomDelegate;

        private readonly Action<ScalingUnit, float, float> _assignTopBottomDelegate;

        private IValidationSpec<float> _refValueValidationSpec;

        private IValidationSpec<float> _resolutionValidationSpec;

        private IValidationSpec<int> _refLineValidationSpec;

        private IValidationSpec<int> _numOfDivisionValidationSpec;

        /// <summary>
        /// With isTopGreaterThanBottom true, bottom is the sweep start and top the stop, e.g.
        /// bottom -50 and top 10. Otherwise top is the start. In both branches the sweep step size
        /// comes from TopValidationSpec.
        /// </summary>
        public ScaleValidator(
            IValidationSpec<float> topValidationSpec,
            IValidationSpec<float> bottomValidationSpec,
            bool isTopGreaterThanBottom)
        {
            TopValidationSpec = topValidationSpec;
            BottomValidationSpec = bottomValidationSpec;
            IsTopGreaterThanBottom = isTopGreaterThanBottom;

            if (isTopGreaterThanBottom)
            {
                TopBottomValidator = new SweepAndPrecisionValidator<float>(
                    BottomValidationSpec, TopValidationSpec,
                    TopValidationSpec.StepSize);

                _validateTopDelegate = ValidateStop;
                _validateBottomDelegate = ValidateStart;
                _assignTopBottomDelegate = AssignBottomStartTopStop;
            }
            else
            {
                TopBottomValidator = new SweepAndPrecisionValidator<float>(
                    TopValidationSpec, BottomValidationSpec,
                    TopValidationSpec.StepSize);

                _validateTopDelegate = ValidateStart;
                _validateBottomDelegate = ValidateStop;
                _assignTopBottomDelegate = AssignTopStartBottomStop;
            }                        
        }

        /// <summary>
        /// This mode leaves TopBottomValidator and the three delegates unassigned, so ValidateTop
        /// and ValidateBottom belong to the other constructor only. NumOfDivisionValidationSpec
        /// must be set separately afterwards.
        /// </summary>
        public ScaleValidator(
            IValidationSpec<float> resolutionValidationSpec,
            IValidationSpec<float> refValueValidationSpec,
            IValidationSpec<int> refLineValidationSpec,
            bool isTopGreaterThanBottom)
        {
            ResolutionValidationSpec = resolutionValidationSpec;
            RefValueValidationSpec = refValueValidationSpec;
            RefLineValidationSpec = refLineValidationSpec;

            IsTopGreaterThanBottom = isTopGreaterThanBottom;
        }

        public IValidationSpec<float> BottomValidationSpec { get; private set; }
                
        /// <summary>
        /// Assigning a new spec replaces RefValValidator too. Keep specs and validators in step by
        /// always going through this setter.
        /// </summary>
        public IValidationSpec<float> RefValueValidationSpec
        {
            get { return _refValueValidationSpec; }

            set 
            { 
                _refValueValidationSpec = value;
                RefValValidator = new RangeAndPrecisionValidator<float>
                    (_refValueValidationSpec);
            }
        }

        public IValidationSpec<float> ResolutionValidationSpec
        {
            get { return _resolutionValidationSpec; }

            set
            {
                _resolutionValidationSpec = value;

                ResolutionValidator = new RangeAndPrecisionValidator<float>
                    (_resolutionValidationSpec);
            }
        }
                
        public IValidationSpec<float> TopValidationSpec { get; private set; }

        public IValidationSpec<int> RefLineValidationSpec 
        {
            get { return _refLineValidationSpec; }

            set 
            { 
                _refLineValidationSpec = value;
                RefLineValidator = new RangeAndPrecisionValidator<int>
                    (_refLineValidationSpec);
            }
        }

        public IValidationSpec<int> NumOfDivisionValidationSpec
        {
            get { return _numOfDivisionValidationSpec; }

            set
            {
                _numOfDivisionValidationSpec = value;

                NumOfDivisionValidator = new RangeAndPrecisionValidator<int>
                    (_numOfDivisionValidationSpec);
            }
        }

        internal ISweepValidator<float> TopBottomValidator { get; set; }
               
        public IValidator<float> RefValValidator { get; set; }

        public IValidator<float> ResolutionValidator { get; set; }

        public IValidator<int> RefLineValidator { get; set; }

        public IValidator<int> NumOfDivisionValidator { get; set; }

        public bool IsTopGreaterThanBottom { get; private set; }
        
        /// <summary>
        /// Trace with IsTopGreaterThanBottom true: ValidateBottom(-20, ref top=0) calls
        /// ValidateStart(-20, 0, unit). The sweep validator may adjust both values, and
        /// AssignBottomStartTopStop then writes start to Bottom and stop to Top. So topValue can
        /// change as a side effect.
        /// </summary>
        public ValidationResult ValidateBottom(float newValue, ref float topValue, 
            out float result)
        {
            var scalingUnit = new ScalingUnit() { Top = topValue, Bottom = newValue };


            var validationResult = _validateBottomDelegate(newValue, topValue, scalingUnit);
            // The out and ref values are read back from the unit rather than from the inputs,
            // because the assign delegate overwrote both edges.
            result = scalingUnit.Bottom;
            topValue = scalingUnit.Top;
            return validationResult;
        }

        public ValidationResult ValidateTop(float newValue, ref float bottomValue, 
            out float result)
        {
            var scalingUnit = new ScalingUnit() { Top = newValue, Bottom = bottomValue };

            var validationResult = _validateTopDelegate(newValue, bottomValue, scalingUnit);
            result = scalingUnit.Top;
            bottomValue = scalingUnit.Bottom;
            return validationResult;
        }

        /// <summary>
        /// stopValue is a by-value copy, but passing it by ref lets the sweep validator's
        /// adjustment reach the assign delegate together with the new start.
        /// </summary>
        private ValidationResult ValidateStart(float newValue, float stopValue, 
            ScalingUnit scalingUnit)
        {
            float startValue;
            var validationResult = TopBottomValidator.ValidateStart(newValue, ref stopValue, out startValue);
            _assignTopBottomDelegate(scalingUnit, startValue, stopValue);
            return validationResult;
        }
        
        private ValidationResult ValidateStop(float newValue, float startValue,
            ScalingUnit scalingUnit)
        {
            float stopValue;
            var validationResult = TopBottomValidator.ValidateStop(newValue, ref startValue, out stopValue);
            _assignTopBottomDelegate(scalingUnit, startValue, stopValue);
            return validationResult;
        }

        /// <summary>
        /// This is used when top is the sweep start, which is the case whenever
        /// IsTopGreaterThanBottom is false.
        /// </summary>
        private static void AssignTopStartBottomStop(ScalingUnit scalingUnit, float startValue, float stopValue)
        {
            scalingUnit.Top = startValue;
            scalingUnit.Bottom = stopValue;
        }

        private static void AssignBottomStartTopStop(ScalingUnit scalingUnit, float startValue, float stopValue)
        {
            scalingUnit.Bottom = startValue;
            scalingUnit.Top = stopValue;
        }

        /// <summary>
        /// The top/bottom branch copies the ref-line and division specs but not the resolution or
        /// ref-value specs, and the other branch does the reverse. The int specs are cast to the
        /// concrete ValidationSpec&lt;int&gt; class. With neither top nor resolution spec set, the
        /// result is null.
        /// </summary>
        public object Clone()
        {
            // Is top and bottom scaling?
            if (TopValidationSpec != null)
            {
                var topValdionSpecClone = TopValidationSpec.Clone() as IValidationSpec<float>;
                var bottomValidationSpec = BottomValidationSpec.Clone() as IValidationSpec<float>;
                
                var newOne = new ScaleValidator(topValdionSpecClone, bottomValidationSpec, IsTopGreaterThanBottom);
                newOne.RefLineValidationSpec = RefLineValidationSpec.Clone() as ValidationSpec<int>;
                newOne.NumOfDivisionValidationSpec = NumOfDivisionValidationSpec.Clone() as ValidationSpec<int>;
                
                return newOne;
            }
            // Is Resolution and refValue Scaling?
            else if (ResolutionValidationSpec != null)
            {
                var resolutionValidationSpec = ResolutionValidationSpec.Clone() as IValidationSpec<float>;
                var refValueValidationSpec = RefValueValidationSpec.Clone() as IValidationSpec<float>;
                var refLineValidationSpec = RefLineValidationSpec.Clone() as ValidationSpec<int>;

                var newOne = new ScaleValidator(resolutionValidationSpec, refValueValidationSpec, 
                    refLineValidationSpec, IsTopGreaterThanBottom);

                newOne.NumOfDivisionValidationSpec = NumOfDivisionValidationSpec.Clone() as ValidationSpec<int>;

                return newOne;
            }

            return null;
        }
    }

    /// <summary>
    /// This is a mutable pair passed by reference through the delegates, so one validation step can
    /// rewrite both edges before the caller unpacks them.
    /// </summary>
    internal class ScalingUnit
    {
        internal float Top { get; set; }
        internal float Bottom { get; set; }
    }
}
