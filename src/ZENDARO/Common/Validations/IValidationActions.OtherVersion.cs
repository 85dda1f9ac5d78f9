/*
 * Exposes a list of action items of type A that can be replaced whole.
 */
using System.Collections.Generic;

namespace ZENDARO.Common.Validations
{
    public interface IValidationActions<A>
    {
        List<A> ActionNeeded {get;set;}
    }
}
