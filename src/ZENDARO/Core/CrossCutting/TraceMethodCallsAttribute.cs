/*
 * A PostSharp aspect that writes ">> Type.Method" to System.Diagnostics.Trace when a woven method
 * starts and "<< Type.Method" when it ends, so nested calls appear as matched pairs.
 */
using System;
using System.Diagnostics;
using PostSharp.Aspects;
using PostSharp.Extensibility;

namespace ZENDARO.Core.CrossCutting
{
    [Serializable]
    [MulticastAttributeUsage(MulticastTargets.Method, AllowMultiple = true)]
    public class TraceMethodCallsAttribute : OnMethodBoundaryAspect
    {
        public override void OnEntry(MethodExecutionArgs args)
        {
            string typeName = args.Method.DeclaringType.Name;
            string methodName = args.Method.Name;
            Trace.WriteLine(">> " + typeName + "." + methodName);
        }

        /// <summary>
        /// OnExit runs whether the method returns or throws, so each entry line gets a matching
        /// exit line.
        /// </summary>
        public override void OnExit(MethodExecutionArgs args)
        {
            string typeName = args.Method.DeclaringType.Name;
            string methodName = args.Method.Name;
            Trace.WriteLine("<< " + typeName + "." + methodName);
        }

    }



}
