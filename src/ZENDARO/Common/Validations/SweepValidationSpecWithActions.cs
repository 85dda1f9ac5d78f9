/*
 * Extends a sweep validation spec with a list of actions and keeps Min below Max. When a new bound
 * crosses the other, the other bound is moved one StepSize beyond it, using a calculator chosen by
 * T.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Calculator;

namespace ZENDARO.Common.Validations
{
    public class SweepValidationSpecWithActions<TA, T> : SweepValidationSpec<T>, IValidationActions<TA>
        where T : IComparable
    {
        private ICalculator<T> _calculator;
        private List<TA> _actionNeeded;

        public SweepValidationSpecWithActions(T min, T max)
            : base(min, max)
        {
            InitCalculator();
        }

        public SweepValidationSpecWithActions(T min, T max, List<TA> action)
            : base(min, max)
        {
            InitCalculator();
            ActionNeeded = action;
        }

        public SweepValidationSpecWithActions(T min, T max, T stepSize, List<TA> action)
            : base(min, max, stepSize)
        {
            InitCalculator();
            ActionNeeded = action;
        }

        private void InitCalculator()
        {
            // Any T other than int or double gets the float calculator, so a T that is not float
            // fails the cast with InvalidCastException.
            if (typeof(T) == typeof(int)) {
                _calculator = (ICalculator<T>)(object)new IntCalculator();
            } else if (typeof(T) == typeof(Double)) {
                _calculator = (ICalculator<T>)(object)new DoubleCalculator();
            } else
                _calculator = (ICalculator<T>)(object)new FloatCalculator();
        }

        public override T Max
        {
            get
            {
                return base.Max;
            }
            set
            {
                base.Max = value;
                // For Min 10 and StepSize 1, setting Max to 5 moves Min to 4; equal bounds are
                // left as they are.
                if (_calculator.LessThan(base.Max, base.Min))
                    base.Min = _calculator.Subtract(base.Max, StepSize);
            }
        }

        public override T Min
        {
            get
            {
                return base.Min;
            }
            set
            {
                base.Min = value;
                // For Max 20 and StepSize 1, setting Min to 25 moves Max to 26.
                if(_calculator.GreaterThan(base.Min, base.Max))
                    base.Max = _calculator.Add(base.Min, StepSize);
            }
        }

        public List<TA> ActionNeeded
        {
            get { return _actionNeeded; }
            set { _actionNeeded = value; }
        }
        
        public override object Clone()
        {
            var rtn = new SweepValidationSpecWithActions<TA, T>(Min, Max)
            {
                StepSize = StepSize,
                DefaultVal = DefaultVal,
                Val = Val,
                ActionNeeded = new List<TA>()
            };
            // The copy gets its own list holding the same action objects, and a null ActionNeeded
            // becomes an empty list in the copy.
            ActionNeeded?.ForEach(a => rtn.ActionNeeded.Add(a));
            return rtn;
        }
    }
}
