using System;
using ActionGeneric=System.Action;
using EnumerableExtensions=ZENDARO.Common.Extensions.EnumerableExtensions;

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class TraceProperties
    {
        public TraceProperties()
        {
        }
    }      
}
