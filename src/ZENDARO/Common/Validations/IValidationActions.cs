/*
 * Holds a settable list of follow-up actions of type A.
 */
using System.Collections.Generic;

namespace ZENDARO.Common.Validations
{
    public interface IValidationActions<A>
    {
        List<A> ActionNeeded { get; set; }
    }
}
