using System;
using System.Diagnostics;
using PostSharp.Aspects;

namespace ZENDARO.Core.CrossCutting
{
    /// <summary>
    /// Traces entry to and exit from the methods it reaches; [Log(AttributeExclude = true)] keeps
    /// it off a class.
    /// </summary>
    [Serializable]
    public sealed class LogAttribute : OnMethodBoundaryAspect
    {
        public override void OnEntry(MethodExecutionArgs args)
        {
            Trace.WriteLine("Entering " + args.Method.DeclaringType.Name + "." + args.Method.Name);
        }

        public override void OnExit(MethodExecutionArgs args)
        {
            Trace.WriteLine("Leaving " + args.Method.DeclaringType.Name + "." + args.Method.Name);
        }
    }
}
