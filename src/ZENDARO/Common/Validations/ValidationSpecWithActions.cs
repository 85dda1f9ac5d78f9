using System;
using System.Collections.Generic;

namespace ZENDARO.Common.Validations
{
    /// <summary>
    /// A validation spec that also carries the actions a change of the value needs.
    /// </summary>
    public class ValidationSpecWithActions<TA, T> : ValidationSpec<T>, IValidationActions<TA>
        where T : IComparable
    {
        public ValidationSpecWithActions(T min, T max, List<TA> action)
            : base(min, max)
        {
            ActionNeeded = action;
        }

        public ValidationSpecWithActions(T min, T max, T stepSize, List<TA> action)
            : base(min, max, stepSize)
        {
            ActionNeeded = action;
        }

        public ValidationSpecWithActions(T min, T max, T stepSize, T defaultVal, List<TA> action)
            : base(min, max, stepSize, defaultVal)
        {
            ActionNeeded = action;
        }

        public List<TA> ActionNeeded { get; set; }

        public override object Clone()
        {
            // The clone gets its own list of the same actions.
            return new ValidationSpecWithActions<TA, T>(Min, Max, StepSize, DefaultVal, new List<TA>(ActionNeeded)) { Val = Val };
        }
    }
}
