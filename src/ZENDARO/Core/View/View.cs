/*
 * A view with no state, so a clone is simply a new instance.
 */
using System;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.Core.View
{
    public class View : IView, ICloneable
    {
        public object Clone()
        {
            return new View();
        }
     }
}
