/*
 * An abstract class whose only member is a public parameterless constructor.
 */
using System;
using ActionGeneric=System.Action;
using EnumerableExtensions=ZENDARO.CommonGui.SharedComponents.EnumerableExtensions;

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class TraceProperties
    {
        public TraceProperties()
        {
        }
    }      
}
