using System;
using System.Diagnostics;
using PostSharp.Aspects;

namespace ZENDARO.Common.PostSharp
{
    /// <summary>
    /// Traces entry to and exit from the methods of the class it marks, only while a debugger is
    /// attached.
    /// </summary>
    [Serializable]
    public sealed class DebuggerOnlyTraceAttribute : OnMethodBoundaryAspect
    {
        public override void OnEntry(MethodExecutionArgs args)
        {
            if (Debugger.IsAttached)
                Trace.WriteLine(">> " + args.Method.DeclaringType.Name + "." + args.Method.Name);
        }

        public override void OnExit(MethodExecutionArgs args)
        {
            if (Debugger.IsAttached)
                Trace.WriteLine("<< " + args.Method.DeclaringType.Name + "." + args.Method.Name);
        }
    }
}
